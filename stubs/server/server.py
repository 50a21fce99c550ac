# Stands in for the two web servers the kiosk reads: the news feed (news-feed.example) and the
# games data server (games.example). Clients reach it through http_proxy, so a request line holds
# the absolute URL; a plain path is taken with its Host header. Files come from data/<host>/<path>.
# Usage: python3 server.py PORT   (binds 127.0.0.1)
import email.utils, http.server, mimetypes, os, sys, urllib.parse

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")


class Handler(http.server.BaseHTTPRequestHandler):
	protocol_version = "HTTP/1.1"

	def file(self):
		url = urllib.parse.urlsplit(self.path)
		host = url.hostname or self.headers.get("Host", "").split(":")[0]
		return os.path.join(DATA, host, urllib.parse.unquote(url.path).lstrip("/"))

	def do_HEAD(self):
		self.answer(False)

	def do_GET(self):
		self.answer(True)

	def answer(self, body):
		path = self.file()
		if not os.path.isfile(path):
			self.send_response(404)
			self.send_header("Content-Length", "0")
			self.end_headers()
			return
		with open(path, "rb") as f:
			data = f.read()
		self.send_response(200)
		self.send_header("Content-Type", mimetypes.guess_type(path)[0] or "application/octet-stream")
		self.send_header("Content-Length", str(len(data)))
		self.send_header("Last-Modified", email.utils.formatdate(os.path.getmtime(path), usegmt=True))
		self.end_headers()
		if body:
			self.wfile.write(data)

	def log_message(self, format, *args):
		pass


http.server.ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
